INSERT INTO Stock VALUES
    (1, 'BOLT-M10', 'Bolt M10 zinc', 'A1-03', 120, 40, 1, 0, 0, 1, 0),
    (2, 'WASHER-10', 'Washer 10mm', 'A1-04', 800, 0, 0, 0, 0, 0, 0),
    (3, 'DRILL-500', 'Cordless drill 500W', 'C2-01', 6, 10, 0, 1, 0, 1, 1),
    (4, 'SEAL-KIT', 'Sealant kit', 'B4-02', 30, 12, 0, 0, 1, 1, 0);
INSERT INTO POPOrder VALUES (1, 5001, 'FASTEN01'), (2, 5002, 'TOOLS02');
INSERT INTO POPOrderItem VALUES
    (1, 1, 1, 1, 0, 0, 0, 40, 0),
    (2, 1, 2, 2, 0, 0, 0, 200, 0),
    (3, 1, 3, 3, 0, 0, 0, 10, 0),
    (4, 1, 4, 4, 0, 0, 0, 12, 0),
    (5, 2, 3, 1, 0, 0, 0, 2, 0);
